using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Client;
using Intuit.Tax.Canada.T12011.Client;
using Province = Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch,
        IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Calc Tax Methods (NU)

        /// <summary>
        /// Fills NU428 lines in a fixed order, because each total reads fields written just above
        /// it. It expects NU428[67], NU428[68], NU428NRTC[47] and the Schedule1 and T691 fields to
        /// be computed before it is called.
        /// </summary>
        public static void
            CalcNUTax2(T12012Client T1Client, bool AMultipleJurisdictions,
                       TProvincialAmounts AProvincialAmounts)
        {
            T1Client.NU428[69] = T1Client.NU428NRTC[47];
            // The dividend credit uses the two NU dividend rates, with 0.0m as the last argument.
            T1Client.NU428[73] =
                CalculateProvincialDividends(T1Client, T1Client.NUCredits, Province.T1Province.NU, TaxConstants.NUDividendTaxCreditRate, TaxConstants.NUDividendTaxCreditRate2, 0.0m);
            T1Client.NU428[74] = T1Client.Schedule1[13];
            T1Client.NU428[75] = TaxConstants.NUOverseasEmploymentTaxCreditRate;
            // The rate is stored as a percentage, so the product is divided by 100 and rounded
            // with CDollar; for example 1,000 at a rate of 10 gives 100.
            T1Client.NU428[76] = MathUtil.CDollar(T1Client.NU428[74]*T1Client.NU428[75]/100);
            T1Client.NU428[77] = T1Client.Schedule1[12];
            T1Client.NU428[78] = TaxConstants.NUMinimumTaxCarryOverRate;
            T1Client.NU428[79] = MathUtil.CDollar(T1Client.NU428[77]*T1Client.NU428[78]/100);
            // Only the computed amounts 69, 73, 76 and 79 are summed; the bases and rates on 74,
            // 75, 77 and 78 sit between them and are skipped.
            T1Client.NU428[80] = T1Client.NU428.NCSum(69, 73, 76, 79);

            // Line 81
            T1Client.NU428[81] = MathUtil.CFindPos(T1Client.NU428[68] - T1Client.NU428[80]);

            // Line 114
            if (T1Client.T691[122] > 0)
            {
                T1Client.NU428[114] = T1Client.T691[154];
            }
            else
            {
                T1Client.NU428[114] = 0;
            }

            T1Client.NU428[115] = TaxConstants.NUMinimumTaxCarryOverRate;

            // Line 82
            T1Client.NU428[82] = MathUtil.CSafeDivide(T1Client.NU428[114]*T1Client.NU428[115], 100);

            // Line 83
            T1Client.NU428[83] = T1Client.NU428.Sum(81, 82);
            if ((T1Client.T1.B[6] == 17) && (T1Client.T1Info.B[28] == 0))
            {
                T1Client.NU428[84] = ProvincialFTC(T1Client, ((TSingleGroup) T1Client.T2203Income[13])[4], T1Client.NU428[83],
                                                   AMultipleJurisdictions);
            }
            else
            {
                T1Client.NU428[84] = 0;
            }
            T1Client.NU428[3] = MathUtil.CFindPos(T1Client.NU428[83] - T1Client.NU428[84]);

            // Line 2
            if (T1Client.NU428.B[0] == 1)
            {
                // The volunteer credit is taken from the passed-in amounts only when check box 0
                // on NU428 is set.
                T1Client.NU428[2] = AProvincialAmounts.VolunteerFireFighterTaxCredit;
            }
            else
            {
                T1Client.NU428[2] = 0;
            }

            T1Client.NU428[85] = MathUtil.CFindPos(T1Client.NU428[3] - T1Client.NU428[2]);

            // Line 313
            if (!AMultipleJurisdictions)
            {
                // The single-jurisdiction call passes 100 as the last argument, where
                // CalcProvincialTaxMJ passes the province's column 5 from T2203Income. It also
                // passes NU428[85] instead of NU428MJ[23].
                var TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NU, T1Client.NU428[67],
                                                       ((TSingleGroup) T1Client.T1206RateTable[17]).R[1], T1Client.NU428[84], T1Client.NU428[85], 100);
                // With multiple jurisdictions T1[313] is left untouched here.
                T1Client.T1[313] = TaxAmount;
            }
        }

        #endregion

        /// <summary>
        /// Calculates Non Refundable Credits for Summary Printing
        /// </summary>
        /// <param name="FedSummary"></param>
        /// <param name="aSchedule1"></param>
        /// <param name="aProvNRTC"></param>
        /// <param name="ProvSummary"></param>
        /// <param name="Province"></param>
        public static void CalcNRTCSummary(TSingleGroup FedSummary, TSingleGroup aSchedule1, TSingleGroup aProvNRTC,
                                           TExpandingGroup ProvSummary, int Province)
        {
            // Forwards to the six-argument overload with a null last group.
            CalcNRTCSummary(FedSummary, aSchedule1, aProvNRTC, ProvSummary, Province,
                            (TSingleGroup) null);
        }

        /// <summary>
        /// Calculates NRTCs for Summary Printing
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="aProvince"></param>
        public static void CalcProvNRTCYearPrevious(T12012Client T1Client, int aProvince)
        {
            ((TExpandingGroup) T1Client.T1ComparativeNRTCProv).CheckGroup(3);

            //---- New
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).R[20] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).Sum(0, 19) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).Sum(30, 38) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).Sum(40, 43) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).R[24];
            // of which refundable tax credits
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).R[23] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[1]).NCSum(21, 22);

            //---- Continuity
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).R[20] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).Sum(0, 19) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).Sum(30, 38) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).Sum(40, 43) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).R[24];
            // of which refundable tax credits
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).R[23] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[2]).NCSum(21, 22);

            //---- Old
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).R[20] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).Sum(0, 19) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).Sum(30, 38) +
                                                      ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).Sum(40, 43);
            // of which refundable tax credits
            ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).R[23] = ((TSingleGroup) T1Client.T1ComparativeNRTCProv[3]).NCSum(21, 22);
        }

        #region Methods

        /// <summary>
        /// Resets what CalcProvincialTaxMJ writes: T2203[18] and column 8 of every T2203Income row.
        /// With no rows the loop does nothing.
        /// </summary>
        public static void ClearMultipleJurisdictions(T12012Client T1Client)
        {
            T1Client.T2203[18] = 0;
            for (int i = T1Client.T2203Income.GroupCount - 1; i >= 0; i--)
            {
                ((TSingleGroup) T1Client.T2203Income[i]).R[8] = 0;
            }
        }

        public static void CalcT1206CapitalGains(T12012Client T1Client)
        {
            TSingleGroup T1206 = T1Client.T1206;
            TSingleGroup LinkedWorksheet = null;
            decimal n36 = MathUtil.CSafeDivide((T1206[79]*T1206[84]), T1206[85]);
            decimal n37 = (T1206[79]*T1206[86])/100;
            // The linked row's description follows the interface language.
            string comment_1 = WinUtil.IsFrench() ? "T1206 - Ligne E * 1.25" : "T1206 - Line E * 1.25";

            T1206[80] = MathUtil.CFindMin(n36, n37);
            T1206[88] = T1206[87] - T1206[80];
            T1206[81] = MathUtil.CFindPos(T1206[79] + T1206[88]);
            T1206[83] = T1206[81] + T1206[82];
            if (T1206[83] > 0M)
            {
                // An existing linked row is reused, so repeated calculations do not add
                // duplicates; a new one is created uneditable only when none is found.
                LinkedWorksheet = T1206.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                if (LinkedWorksheet == null)
                {
                    LinkedWorksheet = LinkToNonEditDualTable(T1206, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable, ProFileTL.Field.FieldFlags.Uneditable);
                }
                LinkedWorksheet.S[0] = comment_1;
                LinkedWorksheet[0] = (T1206[83] * 1.25M);
            }
            else
            {
                LinkedWorksheet = T1206.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                if (LinkedWorksheet != null)
                {
                    LinkedWorksheet.RemoveAllLinks();
                }
            }
        }

        /// <summary>
        /// Sets Schedule 2 check box 4 to 1 or 0. A null client leaves it unchanged.
        /// </summary>
        public static void SetFederalSchedule2PrintCondition(T12012Client T1Client)
        {
            if (T1Client != null)
            {
                // GetProvS2 can return null, which the next line treats the same as no amount.
                TSingleGroup s2NU = GetProvS2(T1Client);
                // Printing is triggered when either Schedule2[37] or field 8 of the provincial
                // schedule is positive.
                bool thereBCAmount = s2NU != null && s2NU[8] > 0M;
                // if there's a value here, always print
                T1Client.Schedule2.B[4] = Convert.ToByte(T1Client.Schedule2[37] > 0M || thereBCAmount);
            }
        }
        #endregion
		
        #region FTC Calc Methods (Quebec)

        /// <summary>
        /// Applies the same Quebec adjustment to each copy of T1FTC on the client or spouse passed
        /// in.
        /// </summary>
        private static void CalcT1FTCQuebec(T12012Client ClientOrSpouse)
        {
            for (int iCopy = 0; iCopy < ClientOrSpouse.T1FTC.CopyCount; iCopy++)
            {
                TSingleGroup T1FTC_ForCopy = ClientOrSpouse.T1FTC[iCopy];
                T1FTC_ForCopy[83] = T1FTC_ForCopy[80];
                T1FTC_ForCopy[84] = 0;
                T1FTC_ForCopy.AndOrRF(84, FieldFlags.All, FieldFlags.Uneditable); // otherwise uneditable is checked
                T1FTC_ForCopy[93] = T1FTC_ForCopy[90];
                T1FTC_ForCopy[94] = MathUtil.CFindPos(((T1FTC_ForCopy[79]*.55m) + T1FTC_ForCopy[64]) -
                                                      T1FTC_ForCopy[93]);
            }
        }

        /// <summary>
        /// Zeroes the listed real fields of the group passed in; the list is not in ascending
        /// order, which does not matter for clearing.
        /// </summary>
        public static void ClearT2203MJ(TSingleGroup T2203NRTC)
        {
            T2203NRTC.ClearReals(new int[]{1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27,
                                   30, 32, 33, 40, 60, 61, 62, 43, 63, 64, 65, 66, 67, 70, 71, 72, 73});
        }

        public static void CalcNLT5006(T12012Client T1Client)
        {
            if (T1Client.T1Info.B[11] == (int) Province.T1Province.NL && T1Client.T1Info.B[28] == 0)
            {
                // Line 35 Labour Sponsor Funds Tax Credit is less than the Provincial Tax on Line 22
                T1Client.T5006[35] = MathUtil.CFindMin(T1Client.T5006[32], T1Client.NF428MJ[42]);
                // HIT as a % of Total on T5006 Line 23 up to the $5000 * 10% + 5% of amounts if Line 23 is greater than $5000
                // HIT as a % of Total on T5006 Line 23 and Line 24 again up to the $5000 * 10% + 5% of amounts if line 23 is greater than $5000, less NLT5006 Line 35
                T1Client.T5006[38] =
                    MathUtil.CFindPos(
                        MathUtil.CFindMin(T1Client.T5006.R[23]*TaxConstants.NFLabourSponsoredCredit[0],
                                          TaxConstants.NFLabourSponsoredCredit[1]) +
                        T1Client.T5006.R[24]*TaxConstants.NFLabourSponsoredCredit[0] - T1Client.T5006.R[35]);
                T1Client.NF428MJ[54] = T1Client.T5006[35];
                T1Client.NF428[36] = T1Client.T5006[35];
                T1Client.NF428[37] = MathUtil.CFindPos(T1Client.NF428[22] - T1Client.NF428[36]);
            }
            else
            {
                // Otherwise the three NF428 fields are zeroed in one chained assignment, while
                // T5006[35] and [38] keep their earlier values.
                T1Client.NF428MJ[54] = T1Client.NF428[36] = T1Client.NF428[37] = 0;
            }
        }

        #endregion

        #region Misc. Methods

        /// <summary>
        /// Copies six source fields into the MJ group and derives the totals; the source fields are
        /// read only, and fields 122 to 132 of the target are overwritten.
        /// </summary>
        public static void CalcProvincialAdjustedFamilyIncomeMJ(TSingleGroup ProvincialAdjustedIncomeSource,
                                                                TSingleGroup ProvincialAdjustedIncomeMJ)
        {
            ProvincialAdjustedIncomeMJ[122] = ProvincialAdjustedIncomeSource[151];
            ProvincialAdjustedIncomeMJ[123] = ProvincialAdjustedIncomeSource[156];
            ProvincialAdjustedIncomeMJ[124] = ProvincialAdjustedIncomeSource[152];
            ProvincialAdjustedIncomeMJ[125] = ProvincialAdjustedIncomeSource[157];
            ProvincialAdjustedIncomeMJ[128] = ProvincialAdjustedIncomeSource[154];
            ProvincialAdjustedIncomeMJ[129] = ProvincialAdjustedIncomeSource[159];
            // Fields 126 and 127 are pairwise sums of the copied values; for example 122 = 30,000
            // and 124 = 10,000 give 126 = 40,000.
            ProvincialAdjustedIncomeMJ[126] = ProvincialAdjustedIncomeMJ[122] + ProvincialAdjustedIncomeMJ[124];
            ProvincialAdjustedIncomeMJ[127] = ProvincialAdjustedIncomeMJ[123] + ProvincialAdjustedIncomeMJ[125];
            // The deductions on 128 and 129 are subtracted from each sum and floored at zero; with
            // 128 = 5,000, field 130 becomes 35,000.
            ProvincialAdjustedIncomeMJ[130] = MathUtil.CFindPos(ProvincialAdjustedIncomeMJ[126] -
                                                                ProvincialAdjustedIncomeMJ[128]);
            ProvincialAdjustedIncomeMJ[131] = MathUtil.CFindPos(ProvincialAdjustedIncomeMJ[127] -
                                                                ProvincialAdjustedIncomeMJ[129]);
            // Field 132 combines the two floored results.
            ProvincialAdjustedIncomeMJ[132] = ProvincialAdjustedIncomeMJ[130] + ProvincialAdjustedIncomeMJ[131];
        }

        #endregion

        #region CalcProvincialTaxMJ

        /// <summary>
        /// Calculate the amounts for a provincial form(element 428 in form)
        /// </summary>
        /// <param name="T1Client">object holding all the forms data</param>
        /// <param name="province">province to calculate</param>
        public static void CalcProvincialTaxMJ(T12012Client T1Client, Province.T1Province province)
        {
            // ProvTax starts at zero. A province with no branch below, such as QC, writes nothing.
            decimal ProvTax = 0;
            decimal TaxAmount;
            // Each branch reads column 5 of its own T2203Income row, splits the tax with that
            // value as the last argument, and stores the result in column 8 of the same row. The
            // rate table row is the income row plus one, except for NU, which uses row 17.
            if (province == Province.T1Province.NL)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[9]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NL, T1Client.NF428[68],
                                                   ((TSingleGroup) T1Client.T1206RateTable[10]).R[1], T1Client.NF428[87], T1Client.NF428MJ[47], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[9]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.PE)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[8]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.PE, T1Client.PE428[44],
                                                   ((TSingleGroup) T1Client.T1206RateTable[9]).R[1], T1Client.PE428[5], T1Client.PE428MJ[63], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[8]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.NS)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[7]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NS, T1Client.NS428[34],
                                                   ((TSingleGroup) T1Client.T1206RateTable[8]).R[1], T1Client.NS428[56], T1Client.NS428MJ[72], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[7]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.NB)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[6]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NB, T1Client.NB428[34],
                                                   ((TSingleGroup) T1Client.T1206RateTable[7]).R[1], T1Client.NB428[54], T1Client.NB428MJ[54], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[6]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.ON)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[4]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.ON, T1Client.ON428[34],
                                                   ((TSingleGroup) T1Client.T1206RateTable[5]).R[1], T1Client.ON428[61], T1Client.ON428MJ[49], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[4]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.MB)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[3]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.MB, T1Client.MB428[60],
                                                   ((TSingleGroup) T1Client.T1206RateTable[4]).R[1], T1Client.MB428[104], T1Client.MB428MJ[62], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[3]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.SK)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[2]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.SK, T1Client.SK428[39],
                                                   ((TSingleGroup) T1Client.T1206RateTable[3]).R[1], T1Client.SK428[27], T1Client.SK428MJ[55], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[2]).R[8] = TaxAmount;

            }
            else if (province == Province.T1Province.AB)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[1]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.AB, T1Client.AB428[31],
                                                   ((TSingleGroup) T1Client.T1206RateTable[2]).R[1], T1Client.AB428[15], T1Client.AB428MJ[45], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[1]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.BC)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[0]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.BC, T1Client.BC428[34],
                                                   ((TSingleGroup) T1Client.T1206RateTable[1]).R[1], T1Client.BC428[51], T1Client.BC428MJ[48], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[0]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.NT)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[11]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NT, T1Client.NT428[71],
                                                   ((TSingleGroup) T1Client.T1206RateTable[12]).R[1], T1Client.NT428[88], T1Client.NT428MJ[46], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[11]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.NU)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[13]).R[5];
                // NU passes NU428[84] and NU428MJ[23]; CalcNUTax2 instead passes NU428[85] and 100
                // for the single-jurisdiction case.
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.NU, T1Client.NU428[67],
                                                   ((TSingleGroup) T1Client.T1206RateTable[17]).R[1], T1Client.NU428[84], T1Client.NU428MJ[23], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[13]).R[8] = TaxAmount;
            }
            else if (province == Province.T1Province.YT)
            {
                ProvTax = ((TSingleGroup) T1Client.T2203Income[10]).R[5];
                TaxAmount = ProvincialSplitLine428(T1Client, Province.T1Province.YT, T1Client.YT428[33],
                                                   ((TSingleGroup) T1Client.T1206RateTable[11]).R[1], T1Client.YT428[9], T1Client.YT428MJ[52], ProvTax);
                ((TSingleGroup) T1Client.T2203Income[10]).R[8] = TaxAmount;
            }
        }

        #endregion

        #region ProvinceString

        /// <summary>
        /// Maps the enumerated number of province to Postal Abbreviation String for this prov.
        /// Nonesuch number returns empty string.
        /// </summary>
        /// <param name="ProvinceByte">enumerated province number</param>
        /// <returns>string abbreviation for prov with that index</returns>
        public static string GetProvinceString(int ProvinceByte)
        {
            // Returns a fixed code for each listed enumeration value.
            string result;

            switch (ProvinceByte)
            {
                // Federal maps to "NA" rather than to the empty string.
                case (int) Province.T1Province.Federal:
                    result = "NA";
                    break;
                case (int) Province.T1Province.BC:
                    result = "BC";
                    break;
                case (int) Province.T1Province.AB:
                    result = "AB";
                    break;
                case (int) Province.T1Province.SK:
                    result = "SK";
                    break;
                case (int) Province.T1Province.MB:
                    result = "MB";
                    break;
                case (int) Province.T1Province.ON:
                    result = "ON";
                    break;
                case (int) Province.T1Province.QC:
                    result = "QC";
                    break;
                case (int) Province.T1Province.NB:
                    result = "NB";
                    break;
                case (int) Province.T1Province.NS:
                    result = "NS";
                    break;
                case (int) Province.T1Province.PE:
                    result = "PE";
                    break;
                case (int) Province.T1Province.NL:
                    result = "NL";
                    break;
                case (int) Province.T1Province.YT:
                    result = "YT";
                    break;
                case (int) Province.T1Province.NT:
                    result = "NT";
                    break;
                case (int) Province.T1Province.NU:
                    result = "NU";
                    break;
                case (int) Province.T1Province.NR:
                    result = "NR";
                    break;
                case (int) Province.T1Province.DR:
                    result = "DR";
                    break;
                // NR1 and NR2 keep their digit suffix, so codes are either two or three characters
                // long.
                case (int) Province.T1Province.NR1:
                    result = "NR1";
                    break;
                case (int) Province.T1Province.NR2:
                    result = "NR2";
                    break;
                // Any unlisted value, including one that is not a defined province number, yields
                // the empty string.
                default:
                    result = "";
                    break;
            }

            return result;
        }
        #endregion
		
    }
}
