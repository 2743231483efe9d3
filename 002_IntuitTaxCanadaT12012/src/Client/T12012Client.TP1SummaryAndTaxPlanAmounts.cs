/*
 * Fills the TP1 tax summary from TP1 lines and works out provincial non-refundable credit lines
 * for a T12012Client; every method is static and writes into numbered cells of the groups it is
 * passed. CalcTP1Summary and T1ToTP1Link act only when TP1Calc.B[2] is above zero. CalcTP1Summary
 * copies rounded TP1 values into summary group 0, then rebuilds the subtotal lines of groups 1 to
 * 4 from each group's own cells. The order of those loops matters because later subtotals read
 * earlier ones. The NRTC methods copy Schedule 1 and Schedule 9 lines, prorate amounts by days and
 * the DaysInYear constant, and pick rates by province. AmountForInfirmDependants walks the
 * dependant table, keeps one linked infirm-dependant item per eligible dependant, calls
 * AmountForInfirmDependants_CalculateTheClaim for each and totals the results.
 */
using System;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using System.Xml.Xsl;
using System.Xml.Schema;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T12012;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {

        #region TaxCanada Custom Code

        #region TP1 non-resident
        /// <summary>
        /// Does nothing when TP1Calc.B[2] is zero or below, so the summary keeps its earlier
        /// contents. Group 0 is filled from the client's TP1 group. Groups 1 to 4 are never read
        /// from TP1; their subtotal lines are summed from cells already held in those groups.
        /// </summary>
        public static void CalcTP1Summary(T12012Client T1Client, T12012Client T1Spouse)
        {
            // SOFTWARE DEVELOPER: Refer to Research Manual, numbering system legend, and FED.T
            //                     for computation description
            if (T1Client.TP1Calc.B[2] > 0)
            {

				// Five groups must exist before the loops below index groups 1 to 4.
				T1Client.TP1TaxSummary.GroupCount = 5;

                // line 1
                TSingleGroup summary0 = T1Client.TP1TaxSummary[0];
                summary0[1] = MathUtil.CRound(T1Client.TP1[10]);

                // line 2
                summary0[2] = MathUtil.CRound(T1Client.TP1[14]);

                // line 4
                summary0[4] = MathUtil.CRound(T1Client.TP1[16]);

                // line 5
                summary0[5] = MathUtil.CRound(T1Client.TP1[18]);

                // line 150
                summary0[150] = MathUtil.CRound(T1Client.TP1[219]);

                // line 6
                summary0[6] = MathUtil.CRound(T1Client.TP1[19]);

                // line 7
                summary0[7] = MathUtil.CRound(T1Client.TP1[0]);

                // line 8
                summary0[8] = MathUtil.CRound(T1Client.TP1[20]);

                // line 9
                summary0[9] = MathUtil.CRound(T1Client.TP1[21]);

                // line 151
                summary0[151] = MathUtil.CRound(T1Client.TP1[216]);

                // line 10
                summary0[10] = MathUtil.CRound(T1Client.TP1[22]);

                // line 11
                summary0[11] = MathUtil.CRound(T1Client.TP1[23]);

                // line 12
                summary0[12] = MathUtil.CRound(T1Client.TP1[25]);

                // line 13
                summary0[13] = MathUtil.CRound(T1Client.TP1[26]);

                // line 14
                summary0[14] = MathUtil.CRound(T1Client.TP1[27]);

                // line 19
                summary0[19] = MathUtil.CRound(T1Client.TP1[28]);

                // line 15
                summary0[15] = MathUtil.CRound(T1Client.TP1[29]);

                // line 16
                summary0[16] = MathUtil.CRound(T1Client.TP1[31]);

                // line 17
                summary0[17] = MathUtil.CRound(T1Client.TP1[32]);

                // line 18
                summary0[18] = MathUtil.CRound(T1Client.TP1[33]);

                // line 18(col2) = Line1+Line19+Line150+Line151+Line4_17(col 2)
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[18] = MathUtil.CRound(summaryCopy.NCSum(new int[] { 1, 19, 150, 151 }) + summaryCopy.Sum(4, 17));
                }

                // line 124
                summary0[124] = MathUtil.CRound(T1Client.TP1[204]);

                // line 20
                summary0[20] = MathUtil.CRound(T1Client.TP1[51]);

                // line 21
                summary0[21] = MathUtil.CRound(T1Client.TP1[53]);

                // line 24
                summary0[24] = MathUtil.CRound(T1Client.TP1[58]);

                // line 25
                summary0[25] = MathUtil.CRound(T1Client.TP1[59]);

                // line 26
                summary0[26] = MathUtil.CRound(T1Client.TP1[60]);

                // line 27
                summary0[27] = MathUtil.CRound(T1Client.TP1[62]);

                // line 29
                summary0[29] = MathUtil.CRound(T1Client.TP1[64]);

                // line 125
                summary0[125] = MathUtil.CRound(T1Client.TP1[205]);

                // line 30
                summary0[30] = MathUtil.CRound(T1Client.TP1[66]);

                // line 77
                summary0[77] = MathUtil.CRound(T1Client.TP1[50]);

                // line 23
                summary0[23] = MathUtil.CRound(T1Client.TP1[43]);

                // line 31
                summary0[31] = MathUtil.CRound(T1Client.TP1[68]);

                // line 32
                summary0[32] = MathUtil.CRound(T1Client.TP1[69]);

                // line 126
                summary0[126] = MathUtil.CRound(T1Client.TP1[206]);

                // line 52
                summary0[52] = MathUtil.CRound(T1Client.TP1[80]);

                // line 53
                summary0[53] = MathUtil.CRound(T1Client.TP1[83]);

                // line 41
                summary0[41] = MathUtil.CRound(T1Client.TP1[76]);

                // line 42
                summary0[42] = MathUtil.CRound(T1Client.TP1[77]);

                // line 51
                summary0[51] = MathUtil.CRound(T1Client.TP1[78]);

                // line 43
                summary0[43] = MathUtil.CRound(T1Client.TP1[79]);

                // line 44
                summary0[44] = MathUtil.CRound(T1Client.TP1[81]);

                // line 47
                summary0[47] = MathUtil.CRound(T1Client.TP1[85]);             
                

                // line 31(col2) = If(18(col2) + Line23(col2) - (Line124(col2) + Line20(col2) + Line2(col2) + Line21(col2) + Line24(col2) + Line25(col2) + Line26(col2) + Line27(col2) + Line52(col2) + Line29(col2) + Line125(col2) + Line30(col2) + Line77(col2)) < 0, 0, 18(col2) + Line23(col2) - (Line124(col2) + Line20(col2) + Line2(col2) + Line21(col2) + Line24(col2) + Line25(col2) + Line26(col2) + Line27(col2) + Line52(col2) + Line29(col2) + Line125(col2) + Line30(col2) + Line77(col2)))
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    // Both branches subtract the same thirteen lines, listed in a different order,
                    // so every group from 1 to 4 gets the same formula.
                    if (I == 1)
                    {
                        summaryCopy.R[31] = MathUtil.CFindPos(MathUtil.CRound(summaryCopy.NCSum(new int[] { 18, 23 }) - (summaryCopy.NCSum(new int[] { 124, 20, 2, 21, 24, 25, 26, 27, 52, 29, 125, 30, 77 }))));
                    }
                    else
                    {
                        // line 31(col3) = If(18(col3) + Line23(col3) - (Line20(col3) +  Line2(col3) + Line21(col3) + Line24(col3) + Line25(col3) + Line26(col3) + Line27(col3) + Line52(col3) + Line29(col3) + Line30(col3) + Line77(col3) + Line124(col3) + Line125(col3)) < 0, 0, 18(col3) + Line23(col3) - (Line20(col3) +  Line2(col3) + Line21(col3) + Line24(col3) + Line25(col3) + Line26(col3) + Line27(col3) + Line52(col3) + Line29(col3) + Line30(col3) + Line77(col3) + Line124(col3) + Line125(col3)))
                        summaryCopy.R[31] = MathUtil.CFindPos(MathUtil.CRound(summaryCopy.NCSum(new int[] { 18, 23 }) - (summaryCopy.NCSum(new int[] { 20, 2, 21, 24, 25, 26, 27, 52, 29, 30, 77, 124, 125 }))));
                    }
                }

                // line 47(col2) = If(Line31(col2) + Line32(col2) + Line126(col2) - (Line33(col2) + Line41(col2) + Line42(col2) + Line51(col2) + Line43(col2) + Line44(col2) + Line53(col2)) < 0, 0, Line31(col2) + Line32(col2) + Line126(col2) - (Line33(col2) + Line41(col2) + Line42(col2) + Line51(col2) + Line43(col2) + Line44(col2) + Line53(col2)))
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[47] = MathUtil.CFindPos(MathUtil.CRound(summaryCopy.NCSum(new int[] { 31, 32, 126 }) - (summaryCopy.NCSum(new int[] { 33, 41, 42, 51, 43, 44, 53 }))));
                }

                // line 33
                summary0[33] = MathUtil.CRound(T1Client.TP1[75]);

                // line 60
                summary0[60] = MathUtil.CRound(T1Client.TP1[100]);

                // line 61
                summary0[61] = MathUtil.CRound(T1Client.TP1[101]);

                // line 54
                summary0[54] = MathUtil.CRound(T1Client.TP1[107]);

                // line 64
                summary0[64] = MathUtil.CRound(T1Client.TP1[113]);

                // line 159
                summary0[159] = MathUtil.CRound(T1Client.TP1[63]);

                // line 129
                summary0[129] = MathUtil.CRound(T1Client.TP1[208]);

                // line 69
                summary0[69] = MathUtil.CRound(T1Client.TP1[211] + T1Client.TP1[213]);

                // line 153
                summary0[153] = MathUtil.CRound(T1Client.TP1[222]);

                // line 71
                summary0[71] = MathUtil.CRound(T1Client.TP1[122]);

                // line 152
                summary0[152] = MathUtil.CRound(T1Client.TP1[207]);

                // line 72
                summary0[72] = MathUtil.CRound(T1Client.TP1[124]);

                // line 161
                summary0[161] = MathUtil.CRound(T1Client.TP1[231]);

                // line 71(col2) = Line60(col2) + Line61(col2) + Line54(col2) + Line56(col2) + Line64(col2) + Line66(col2) + Line35(col2) + Line76(col2) + Line36(col2) + Line153(col2) - Line59(col2)
                // line 152(col2) = RoundNickel((canada employment amount * Line71(col2)))
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[71] = MathUtil.CRound(summaryCopy.NCSum(new int[] { 60, 61, 54, 56, 64, 66, 35, 76, 36, 153 }) - summaryCopy.R[59]);
                    summaryCopy.R[152] = MathUtil.CRound(MathUtil.CDollar(summaryCopy.R[71] * 0.2m));
                    // line 72(col2) = Line152(col2) + Line159(col2) + Line129(col2) + Line69(col2) + Line161(col2)
                    summaryCopy.R[72] = MathUtil.CRound(summaryCopy.NCSum(new int[] { 152, 159, 129, 69, 161 }));
                }

                // line 66
                summary0[66] = MathUtil.CRound(T1Client.TP1[115]);

                // line 35
                summary0[35] = MathUtil.CRound(T1Client.TP1[116]);

                // line 59
                summary0[59] = T1Client.TP1[48];

                // line 56
                summary0[56] = MathUtil.CRound(T1Client.TP1[111]);

                // line 76
                summary0[76] = MathUtil.CRound(T1Client.TP1[117]);

                // line 36
                summary0[36] = MathUtil.CRound(T1Client.TP1[118]);

                // line 91
                summary0[91] = MathUtil.CRound(T1Client.TP1[151]);

                // line 118
                summary0[118] = T1Client.TP1ScheduleE.NCSum(new int[] { 5, 17 });

                // line 92
                summary0[92] = MathUtil.CRound(T1Client.TP1[153]);

                // line 139
                summary0[139] = MathUtil.CRound(T1Client.TP1[162]);

                // line 96
                summary0[96] = MathUtil.CRound(T1Client.TP1[159]);

                // line 39
                summary0[39] = MathUtil.CFindPos(MathUtil.CRound(T1Client.TP1[160]));

                // line 39(col2) = If(Line90(col2) + Line97(col2) - (Line91(col2) + Line118(col2) + Line92(col2) + Line93(col2) + Line139(col2) + Line96(col2) + Line38(col2) + Line98(col2) + Line119(col2)) < 0, 0, Line90(col2) + Line97(col2) - (Line91(col2) + Line118(col2) + Line92(col2) + Line93(col2) + Line139(col2) + Line96(col2) + Line38(col2) + Line98(col2) + Line119(col2))
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[39] = MathUtil.CFindPos(MathUtil.CRound(summaryCopy.NCSum(new int[] { 90, 97 }) - (summaryCopy.NCSum(new int[] { 91, 118, 92, 93, 139, 96, 38, 98, 119 }))));
                }

                // line 78
                summary0[78] = MathUtil.CRound(T1Client.TP1[54]);

                // line 127
                summary0[127] = MathUtil.CRound(T1Client.TP1[214]);

                // line 99 = (161 + 55)
                summary0[99] = MathUtil.CRound(T1Client.TP1.NCSum(new int[] { 161, 55 }));

                // line 100
                summary0[100] = MathUtil.CRound(T1Client.TP1[164]);

                // line 88 = (165+73)
                summary0[88] = MathUtil.CRound(T1Client.TP1.NCSum(new int[] { 165, 73 }));

                // line 101
                summary0[101] = MathUtil.CRound(T1Client.TP1[167]);

                // line 102 = IF((39+78+127+99+100+88+101)<0, 0, (39+78+127+99+100+88+101))
                summary0[102] = MathUtil.CFindPos(MathUtil.CRound(T1Client.TP1[168]));
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[102] = MathUtil.CFindPos(MathUtil.CRound(summaryCopy.NCSum(new int[] { 39, 78, 127, 99, 100, 88, 101 })));
                }

                // line 90 = Schedule E (prov) line 2a
                summary0[90] = MathUtil.CRound(T1Client.TP1ScheduleE[2]);

                // line 93 = line 155
                summary0[93] = MathUtil.CRound(T1Client.TP1[154]);

                // line 97 = IF(((Schedule E (prov) line 23 - line 22)<0),0,(Schedule E (prov) line 23 - line 22))
                if (T1Client.TP1ScheduleE[23] > T1Client.TP1ScheduleE[22])
                {
                    summary0[97] = MathUtil.CRound(T1Client.TP1ScheduleE[23] - T1Client.TP1ScheduleE[22]);
                }
                else
                {
                    summary0[97] = 0;
                }

                // line 98 = Schedule E (prov) line 21
                summary0[98] = MathUtil.CRound(T1Client.TP1ScheduleE[21]);

                // line 119 = Schedule E (prov) line 25
                summary0[119] = MathUtil.CRound(T1Client.TP1ScheduleE[25]);

                // line 38
                summary0[38] = MathUtil.CRound(T1Client.TP1[41]);

                // line 103 = 224+225
                summary0[103] = MathUtil.CRound(T1Client.TP1[224] + T1Client.TP1[225]);

                // line 104 = line 181
                summary0[104] = MathUtil.CRound(T1Client.TP1[181]);

                // line 111 = line 182
                summary0[111] = MathUtil.CRound(T1Client.TP1[182]);

                // line 112 = line 183
                summary0[112] = MathUtil.CRound(T1Client.TP1[183]);

                // line 121 = line 184
                summary0[121] = MathUtil.CRound(T1Client.TP1[184]);

                // line 80
                summary0[80] = MathUtil.CRound(T1Client.TP1[56]);

                // line 128 = line 215
                summary0[128] = MathUtil.CRound(T1Client.TP1[215]);

                // line 154 = line 226
                summary0[154] = MathUtil.CRound(T1Client.TP1[226]);

                // line 113 = line 185
                summary0[113] = MathUtil.CRound(T1Client.TP1[185]);

                // line 115 = line 188
                summary0[115] = MathUtil.CRound(T1Client.TP1[188]);

                // line 116 = line 227
                summary0[116] = MathUtil.CRound(T1Client.TP1[227]);

                // line 117 = line 228
                summary0[117] = MathUtil.CRound(T1Client.TP1[228]);

                // line 117(col2) = 103+104+111+112+121+80+128+113+114+115+154+116(col 2)
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup summaryCopy = T1Client.TP1TaxSummary[I];
                    summaryCopy.R[117] = MathUtil.CRound(summaryCopy.NCSum(new int[] { 103, 104, 111, 112, 121, 80, 128, 113, 114, 115, 154, 116 }));
                }
                // line 105 
                // tagid  T_LINE105
                summary0[105] = MathUtil.CRound(summary0[102] - summary0[117]);

                for (int I = 1; I <= 4; I++)
                {
                    ((TSingleGroup)T1Client.TP1TaxSummary[I])[105] = MathUtil.CRound(((TSingleGroup)T1Client.TP1TaxSummary[I])[102] - ((TSingleGroup)T1Client.TP1TaxSummary[I])[117]);
                }

                // line 123
                summary0[123] = MathUtil.CRound(T1Client.TP1ChildAssist[20]);

                // line 122
                summary0[122] = T1Client.TP1ScheduleD[7];
            }
        }
        /// <summary>
        /// Links the client's T1 group to its TP1 group when TP1Calc.B[2] is above zero. The check
        /// for an existing link lets this run again without adding a second link.
        /// </summary>
        public static void T1ToTP1Link(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                if (((TPrimativeGroup)T1Client.T1).FindLinkSingle((IPrimativeGroup)T1Client.TP1) == null)
                {
                    ((TPrimativeGroup)T1Client.T1).AddLink((TPrimativeGroup)T1Client.TP1);
                }
            }
        }
        #endregion

        #region T12012 Prov NRTC
        public static void CalcDisabilityAmount(TSingleGroup ProvCredits, decimal ChildCareExpense, decimal Age, TProvincialAmounts AProvincialAmounts, byte DisabilityClaim)
        {
			// Note: this function models Prov.T1 formulae ~w/i line conditionals. 			
            // From AB's Act 10.1(3), 118.3(1.1) says age of client(for the purposes of getting the disab bonus) should be rounded out to the lowest Age for the calendar year.
            // if client is under 18 they get the disability bonus
            if ((Age < 18) && (DisabilityClaim == 1))
            {
                // Needs both an age strictly under 18 and DisabilityClaim exactly 1. A claim value
                // of 2 falls to the zero branch.
                ProvCredits[32] = AProvincialAmounts.DisabilitySupplement;
            }
            else
            {
                ProvCredits[32] = 0;
            }
            // stores child care expenses
            ProvCredits[33] = ChildCareExpense;
            // stores childcare expense less
            ProvCredits[34] = AProvincialAmounts.DisabilitySupplementBaseAmount;
            // stores chilcare expenses minus childcare expense less
            ProvCredits[35] = MathUtil.CFindPos(ProvCredits[33] - ProvCredits[34]);
            // The table 8 line 19 + line 21
            // if ChildCareExpense ? 0 and disability supplement ? 0 is the min value either 0 or
            // (Disability supplement - (childcare expense - childcare expense less)) is gotten
            ProvCredits[36] = MathUtil.CFindPos(ProvCredits[32] - ProvCredits[35]);
        }
        public static void DonationsAndGifts(TSingleGroup ProvNRTC, TSingleGroup Schedule9, decimal[] ProvTaxRates, byte Province, TaxConstantsBase TaxConstants)
        {
            // abatements are provided in prov.pro

            ProvNRTC[40] = Schedule9[12];
            // Index 0 is taken as the lowest rate in the table.
            ProvNRTC[41] = ProvTaxRates[0];
            // Example: a donation of 200 at a rate of 10 gives 20.
            ProvNRTC[42] = MathUtil.CDollar(ProvNRTC[40] * ProvNRTC[41] / 100);

            ProvNRTC[43] = Schedule9[14];

            // If the province is Nunuvut(7) we need to use the new abatement rate
            if (Province == 7) // 7 = Nunavut
            {
                // Province 7 ignores the rate table and takes the NBDonationsGiftsRate constant.
                ProvNRTC[44] = TaxConstants.NBDonationsGiftsRate;
            }
			else if (Province == 5) // 5 = NT - Uses LastProv
			{
				// GetUpperBound(0) - 1 is the second-to-last entry, so the table needs at least
				// two rates for province 5.
				ProvNRTC[44] = ProvTaxRates[ProvTaxRates.GetUpperBound(0)-1];
			}
            else
            { // provincial tax rate
                // Every other province uses the last entry of the rate table.
                ProvNRTC[44] = ProvTaxRates[ProvTaxRates.GetUpperBound(0)];
            }

            ProvNRTC[45] = MathUtil.CDollar(ProvNRTC[43] * ProvNRTC[44] / 100);

            ProvNRTC[46] = ProvNRTC.NCSum(new int[] { 42, 45 });
        }
        /// <summary>
        /// Prorates the provincial basic personal amount twice, by T1Calc[3] and by T1Calc[4], each
        /// over DaysInYear, with CDollar applied once to the product.
        /// </summary>
        public static void BasicPersonalAmount(TSingleGroup ProvNRTC, TSingleGroup T1Calc, TProvincialAmounts AProvincialAmounts, TaxConstantsBase TaxConstants)
        {
            // Basic personal amount
            // Pro06 causes the Alberta XE - Line7 to be incorrect by  penny. 
            // This is due to prorating the non-refundable credit if the client is a non-resident.
            if (Convert.ToBoolean(T1Calc.B[1]) == true) // determine if client is a resident
            {
                // Example: an amount of 10000 with 182 days in T1Calc[3] and 365 in both T1Calc[4]
                // and DaysInYear gives about 4986.30 before CDollar.
                ProvNRTC[1] = MathUtil.CDollar(AProvincialAmounts.BasicPersonalAmount * T1Calc[3] / TaxConstants.DaysInYear * T1Calc[4] / TaxConstants.DaysInYear);
            }
            else
            {
                // When T1Calc.B[1] is zero the client gets no basic personal amount here.
                ProvNRTC[1] = 0;
            }
        }
        public static void CPPandEI(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            ProvNRTC[16] = Schedule1[101];
            ProvNRTC[17] = Schedule1[102];
            ProvNRTC[18] = Schedule1[103];
            ProvNRTC.R[62] = Schedule1[25];
        }
        public static void AmountForChildren(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            // line 54
            ProvNRTC[54] = Schedule1[136];
        }
        public static void CanadaEmploymentAmount(TSingleGroup ProvNRTC, TSingleGroup Schedule1, byte Province)
        {
            // These lines only for province 11
            if (Province == 11)
            {
                // line 50
                ProvNRTC[50] = Schedule1[131];
            }
            else
            {
                ProvNRTC[50] = 0;
            }
        }
        public static void PublicTransitAmount(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            // line 51
            ProvNRTC[51] = Schedule1[132];
        }
        /// <summary>
        /// Works out one dependant's claim into ProvInfirmDependantItem[3]. When count is 0, the
        /// first eligible dependant, the working values also go into ProvCredits 12 to 15 through
        /// Assign2Values; later dependants write only to their own item. A spouse's credits and a
        /// spouse's claim for the same dependant reduce the amount.
        /// </summary>
        public static void AmountForInfirmDependants_CalculateTheClaim(TSingleGroup ProvCredits, TSingleGroup ProvNRTC, TProvincialAmounts AProvincialAmounts, TSingleGroup T1Calc, bool LowerNet, int count, int I, TSingleGroup SpouseProvCredits, TSingleGroup SpouseProvInfirmDependantItem, TSingleGroup ProvInfirmDependantItem, TSingleGroup Dependant, decimal CreditsToClaim, decimal DependantNetIncome, bool HasSpouse)
        {
            if (count == 0)
            {
                StructUtil.Assign2Values(ProvInfirmDependantItem, 2, ProvCredits, 12, Dependant[2]);
                // Base less the dependant's income, kept between 0 and the maximum prorated by
                // T1Calc[3]. Example over a full year: base 10000 less income 3000 gives 7000, and
                // a maximum of 6000 holds it at 6000.
                ProvCredits[13] = MathUtil.CFindMinMax(ProvCredits[11] - ProvCredits[12], 0, (AProvincialAmounts.InfirmDependantAmountMaximum * T1Calc[3]) / TaxConstants.DaysInYear);
                if (Dependant.B[2] > 0)
                {
                   ProvCredits[14] =  ProvNRTC[8];
                }
                else
                {
                   ProvCredits[14] =  0;
                }
                if (HasSpouse && DependantNetIncome > 0)
                {
                   ProvCredits[14] += SpouseProvCredits[10];
                }

                // The reduction can exceed the capped amount, so the result is floored at zero.
                decimal Infirm = MathUtil.CFindPos(ProvCredits[13] - ProvCredits[14]);
                // When bit 0 of RF[0] is set, the claim is Dependant[0] percent of the amount,
                // with no spouse offset or cap. Example: 6000 at 50 gives 3000.
                if ((Dependant.RF[0] & 0x01) != 0)
                {
                    StructUtil.Assign2Values(ProvInfirmDependantItem, 3, ProvCredits, 15, MathUtil.CDollar(Infirm * Dependant[0] / 100));
                }
                else
                {
                    decimal infirmTemp;
                    // Subtracts what the spouse's linked item already claims, but only when
                    // LowerNet is true or that item has bit 0 of RF[3] set.
                    if (SpouseProvInfirmDependantItem != null && (LowerNet || (SpouseProvInfirmDependantItem.RF[3] & 0x01) != 0))
                    {
                        infirmTemp = MathUtil.CFindPos(Infirm - SpouseProvInfirmDependantItem[3]);
                    }
                    else
                    {
                        infirmTemp = Infirm;
                    }
                    // otherwise if it is a couple then take the lesser of the two clients credits
                    if (!LowerNet && HasSpouse)
                    {
                        // For a couple without LowerNet, the claim cannot exceed the credits still
                        // left to claim.
                        infirmTemp = MathUtil.CFindMin(infirmTemp, CreditsToClaim);
                    }
                    StructUtil.Assign2Values(ProvInfirmDependantItem, 3, ProvCredits, 15, infirmTemp);
                }
            }
            else
            {
                ProvInfirmDependantItem[2] = Dependant[2];
                // Later dependants start again from the prorated base less their own income, with
                // the same clamp, since ProvCredits 12 to 15 belong to the first dependant only.
                decimal Infirm = MathUtil.CFindMinMax((AProvincialAmounts.InfirmDependantAmountBase * T1Calc[3] / TaxConstants.DaysInYear) - ProvInfirmDependantItem[2], 0, (AProvincialAmounts.InfirmDependantAmountMaximum * T1Calc[3] / TaxConstants.DaysInYear));
                if (Dependant.B[2] > 0)
                {
                    Infirm = MathUtil.CFindPos(Infirm - ProvNRTC[8]);
                }
                if (HasSpouse && DependantNetIncome > 0)
                {
                    Infirm = MathUtil.CFindPos(Infirm - SpouseProvCredits[10]);
                }
                // Same percentage rule as for the first dependant, written only to the item.
                if ((Dependant.RF[0] & 0x01) != 0)
                {
                    ProvInfirmDependantItem[3] = MathUtil.CDollar(Infirm * Dependant[0] / 100);
                }
                else
                {
                    decimal infirmTemp;
                    if (SpouseProvInfirmDependantItem != null && (LowerNet || (SpouseProvInfirmDependantItem.RF[3] & 0x01) != 0))
                    {
                        infirmTemp = MathUtil.CFindPos(Infirm - SpouseProvInfirmDependantItem[3]);
                    }
                    else
                    {
                        infirmTemp = Infirm;
                    }
                    if (!LowerNet && HasSpouse)
                    {
                        infirmTemp = MathUtil.CFindMin(infirmTemp, CreditsToClaim);
                    }
                    ProvInfirmDependantItem[3] = infirmTemp;
                }
            }
        }
        public static void AmountForInfirmDependants(decimal CreditsToClaim, T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TSingleGroup ProvCredits, TSingleGroup T1Calc, TSingleGroup SpouseProvCredits, TExpandingGroup T1DependantTable, TExpandingGroup ProvInfirmDependantTable, TExpandingGroup SpouseProvInfirmDependantTable, TExpandingGroup ProvCaregiverTable, TExpandingGroup SpouseProvCaregiverTable, TProvincialAmounts AProvincialAmounts, TaxConstantsBase TaxConstants, bool LowerNet)
        {
            TSingleGroup Dependant = null;
            TSingleGroup CaregiverItem = null;
            TSingleGroup SpouseCaregiverItem = null;
            TSingleGroup ProvInfirmDependantItem = null;
            TSingleGroup SpouseProvInfirmDependantItem = null;

            // With no spouse, every spouse table and spouse credit lookup below is skipped.
            bool HasSpouse = (T1Spouse != null ? true : false);

            ProvCredits[11] = MathUtil.CDollar(AProvincialAmounts.InfirmDependantAmountBase * T1Calc[3] / TaxConstants.DaysInYear);
            int count = 0;
            for (int I = 0; I < T1DependantTable.GroupCount; I++)
            {
                Dependant = T1DependantTable[I];
                CaregiverItem = (TSingleGroup)((TPrimativeGroup)Dependant).FindLinkSingle(ProvCaregiverTable);
                decimal CurrentCaregiverItemNet;
                if (CaregiverItem != null)
                {
                    CurrentCaregiverItemNet = CaregiverItem[3];
                }
                else
                {
                    CurrentCaregiverItemNet = 0;
                }
                if (HasSpouse)
                {
                    // Reads the spouse's dependant row at the same index I, so the spouse's table
                    // must have a row for each index the client has.
                    SpouseCaregiverItem = (TSingleGroup)((TPrimativeGroup)T1Spouse.T1DependantTable[I]).FindLinkSingle(SpouseProvCaregiverTable);
                    if (SpouseCaregiverItem != null)
                    {
                        // The spouse's caregiver amount counts only when LowerNet is true or bit 0
                        // of the spouse item's RF[3] is set.
                        if (LowerNet || (SpouseCaregiverItem.RF[3] & 0x01) != 0)
                        {
                            CurrentCaregiverItemNet += SpouseCaregiverItem[3];
                        }
                    }
                }
                // see if the dependant is age eligible
                if (Convert.ToBoolean(T1Calc.B[1]) && MathUtil.FindAge(TaxConstants.EndOfTaxYear, Dependant[1], 0) >= 18 && Dependant.B[4] > 0 && CurrentCaregiverItemNet == 0)
                {
                    // Eligibility needs a resident client (T1Calc.B[1]), age 18 or more at the end
                    // of the tax year, B[4] set and no caregiver amount. An existing linked item
                    // is reused so that reruns do not add rows.
                    ProvInfirmDependantItem = (TSingleGroup)((TPrimativeGroup)Dependant).FindLinkSingle(ProvInfirmDependantTable);
                    if (ProvInfirmDependantItem == null)
                    {
                        ProvInfirmDependantItem = ProvInfirmDependantTable[ProvInfirmDependantTable.AddGroup()];
                        ((TPrimativeGroup)Dependant).AddLink(ProvInfirmDependantItem);
                    }
                    if (HasSpouse)
                    {
                        // Can be null when the spouse's dependant has no linked infirm item. The
                        // claim method checks for null before reading it.
                        SpouseProvInfirmDependantItem = (TSingleGroup)((TPrimativeGroup)T1Spouse.T1DependantTable[I]).FindLinkSingle(SpouseProvInfirmDependantTable);
                    }
                    else
                    {
                        SpouseProvInfirmDependantItem = null;
                    }
                    // part C Line 1
                    ProvInfirmDependantItem.S[1] = Dependant.S[2];
                    // part C Line 2
                    ProvInfirmDependantItem.S[2] = Dependant.S[1];
                    // needed for FBC report
                    ProvInfirmDependantItem.B[1] = Dependant.B[1];
                    // Copies the dependant's identity fields so the item can be shown without the
                    // dependant row.
                    ProvInfirmDependantItem[1] = Dependant[1];
                    // Section: Dependent's name
                    ProvInfirmDependantItem.S[4] = Dependant.S[4];
                    decimal DependantNetIncome;
                    if (HasSpouse)
                    {
                        // This value comes from the spouse's copy of the dependant row, not the
                        // client's.
                        DependantNetIncome = ((TSingleGroup)T1Spouse.T1DependantTable[I]).R[2];
                    }
                    else
                    {
                        DependantNetIncome = 0;
                    }
                    // count is 0 only for the first eligible dependant, so only that call writes
                    // ProvCredits 12 to 15.
                    AmountForInfirmDependants_CalculateTheClaim(ProvCredits, ProvNRTC, AProvincialAmounts, T1Calc, LowerNet, count, I, SpouseProvCredits, SpouseProvInfirmDependantItem, ProvInfirmDependantItem, Dependant, CreditsToClaim, DependantNetIncome, HasSpouse);
                    // Each claim uses up part of the shared limit, floored at zero. Example: 5000
                    // left and a claim of 3000 leave 2000 for the next dependant.
                    CreditsToClaim = MathUtil.CFindPos(CreditsToClaim - ProvInfirmDependantItem[3]);
                    count++;
                }
                else
                {
                    ((TPrimativeGroup)Dependant).RemoveLink(ProvInfirmDependantTable);
                }
            }
            // clean out any table items we don't need (for Part B)
            for (int I = ProvInfirmDependantTable.GroupCount - 1; I >= 0; I--)
            {
                // Walks backwards so that DeleteGroup does not shift rows not yet visited. Items
                // whose dependant link was removed above have no link back and are deleted.
                if (((TPrimativeGroup)ProvInfirmDependantTable[I]).FindLinkSingle(T1DependantTable) == null)
                {
                    ProvInfirmDependantTable.DeleteGroup(I);
                }
            }
            // if we clean out entire table, clear out all totals
            if (count == 0)
            {
                // With no eligible dependant, the first-dependant lines would otherwise keep
                // values from an earlier run.
                ProvCredits.ClearReals(new int[] { 12, 13, 14, 15 });
            }
            // Example: item claims totalling 3000 with T1Calc[4] equal to DaysInYear give 3000.
            // Half the days give 1500 before CDollar.
            ProvCredits[16] = MathUtil.CDollar(ProvInfirmDependantTable.SumSlips(3) * T1Calc[4] / TaxConstants.DaysInYear);
            ProvNRTC[11] = ProvCredits[16];
        }
        #endregion // T12012 Prov NRTC
        #endregion

    }
}
