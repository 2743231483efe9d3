/*
 * Collects per-country amounts from several slip tables into TCounter country lists through
 * CommonAttachments.AddCountry, and raises an audit when a slip carries amounts but no country.
 * Each slip method walks its rows, scales amounts by exchange rate and ownership ratio where that
 * slip has them, and accumulates into AClientCount. The T3 method also accumulates into
 * ASpouseCount. The T4PS and foreign-slip methods also keep linked Schedule 4 rows in step and
 * rewrite summary totals. CalcSlipIncome_BuildFTCSchedules then consumes a country list onto T1FTC
 * copies, so the slip methods must run before it for their countries to appear.
 */
using System;
using System.Collections.ObjectModel;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using Field = ProFileTL.Field;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        /// <summary>
        /// Adds each T3 row with a country once at the client's ratio and, when a spouse exists,
        /// again at the spouse's ratio into the spouse's own counter.
        /// </summary>
        public static void CalcSlipIncome_T3FTCSlips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount, ref TCounter ASpouseCount)
        {
            TSingleGroup loTemp;
            decimal lcClientRatio, lcSpouseRatio;
            double lcExRate;
            int liloop;
            for (liloop = 0; liloop < T1Client.T3Table.GroupCount; liloop++)
            {
                loTemp = T1Client.T3Table[liloop];
                // The stored rate is divided by 10000 to get a multiplier, so 13250 becomes 1.325.
                // A zero rate is treated as 1 so unconverted slips still count at face value.
                lcExRate = Convert.ToDouble(loTemp[21] / 10000m);
                if (lcExRate == 0.0) lcExRate = 1;
                lcClientRatio = loTemp[19];
                // The client share comes from field 19 and the spouse share from field 0 of the
                // same row. Both are percentages, so 100 takes the whole amount.
                lcSpouseRatio = loTemp[0];
                if (!string.IsNullOrEmpty(loTemp.S[1]))
                {
                    // Example: field 5 of 1000, rate 1.2 and client ratio 50 give 1000 × 1.2 × 50
                    // / 100 = 600 before CDollar.
                    decimal lcIR = MathUtil.CDollar(loTemp[5] * Convert.ToDecimal(lcExRate) * lcClientRatio / 100);
                    decimal lcER = MathUtil.CDollar(loTemp[2] * Convert.ToDecimal(lcExRate) * (lcClientRatio / 100));
                    decimal lcOI = MathUtil.CDollar(loTemp[4] * Convert.ToDecimal(lcExRate) * lcClientRatio / 100);
                    decimal lcBusinessI = MathUtil.CDollar(loTemp[12] * Convert.ToDecimal(lcExRate) * lcClientRatio / 100);
                    decimal lcOETCI = MathUtil.CDollar(loTemp[11] * Convert.ToDecimal(lcExRate) * lcClientRatio / 100);
                    decimal lcFRate = MathUtil.CDollar(loTemp[25] * Convert.ToDecimal(lcExRate) * lcClientRatio / 100);

                    // The field 2 amount is halved before it is passed; the other slip methods
                    // also pass halved amounts in this argument position.
                    CommonAttachments.AddCountry(ref AClientCount.CountryList, loTemp.S[1], lcIR, 0, 0, lcER * 0.5m, lcOI, 0, lcBusinessI, 0, 0, lcFRate, lcOETCI, 0);

                    // The spouse pass reuses the same row and country but uses lcSpouseRatio, and
                    // it is skipped entirely for a single client.
                    if (T1Spouse != null)
                    {
                        lcIR = MathUtil.CDollar(loTemp[5] * Convert.ToDecimal(lcExRate) * lcSpouseRatio / 100);
                        lcER = MathUtil.CDollar(loTemp[2] * Convert.ToDecimal(lcExRate) * (lcSpouseRatio / 100));
                        lcOI = MathUtil.CDollar(loTemp[4] * Convert.ToDecimal(lcExRate) * lcSpouseRatio / 100);
                        lcBusinessI = MathUtil.CDollar(loTemp[12] * Convert.ToDecimal(lcExRate) * lcSpouseRatio / 100);
                        lcOETCI = MathUtil.CDollar(loTemp[11] * Convert.ToDecimal(lcExRate) * lcSpouseRatio / 100);
                        lcFRate = MathUtil.CDollar(loTemp[25] * Convert.ToDecimal(lcExRate) * lcSpouseRatio / 100);

                        CommonAttachments.AddCountry(ref ASpouseCount.CountryList, loTemp.S[1], lcIR, 0, 0, lcER * 0.5m, lcOI, 0, lcBusinessI,
                          0, 0, lcFRate, lcOETCI, 0);
                    }
                }
                else
                {
                    // A row with no country is audited, with its row index, only when fields 11 to
                    // 12 sum above zero; otherwise it is silently ignored.
                    if (loTemp.Sum(11, 12) > 0)
                    {
                        T1Client.AddAudit(T12012Main.adInvalidT3ForeignCountry, 0, liloop);
                    }
                }
            }
        }

        /// <summary>
        /// Derives dividend fields on each T4PS row, mirrors them into two Schedule 4 tables,
        /// audits incomplete slips, totals box 15 per employer, and rewrites T4PSSummary.
        /// </summary>
        public static void CalcSlipIncome_T4PSSlips(T12012Client T1Client, ref TCounter AClientCount)
        {
            TExpandingGroupRow loTemp;
            TSingleGroup loTSG;
            decimal lcTotalAmt;
            int[] BoxesToSum = new int[11] { 1, 2, 3, 4, 5, 6, 8, 9, 10, 11, 15 };

            for (int liloop = 0; liloop < T1Client.T4PSTable.GroupCount; liloop++)
            {
                loTemp = T1Client.T4PSTable[liloop];
                // Fields 10 and 1 are recomputed on every run, so any value typed into them is
                // overwritten. For example, field 9 of 100 gives field 10 of 125.
                loTemp[10] = loTemp[9] * 1.25m;
                loTemp[1] = loTemp[11] * TaxConstants.DividendGrossUp;

                lcTotalAmt = loTemp[1];
                // A linked schedule row is created only when the amount is nonzero. When the
                // amount drops to zero, its links are removed so no stale schedule row remains.
                loTSG = loTemp.FindLinkSingle(T1Client.Schedule4TaxableDividendsTable);
                if (lcTotalAmt != 0)
                {
                    if (loTSG == null)
                    {
                        loTSG = LinkToNonEditDualTable(loTemp, T1Client.Schedule4TaxableDividendsTable, Field.FieldFlags.fdInputReadOnly);
                    }
                    // The slip's name in S[0] and the amount are copied on every run, so renaming
                    // the slip updates the linked row.
                    loTSG.S[0] = loTemp.S[0];
                    loTSG[0] = lcTotalAmt;
                }
                else
                {
                    if (loTSG != null)
                    {
                        loTSG.RemoveAllLinks();
                    }
                }

                lcTotalAmt = loTemp[10];
                loTSG = loTemp.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                if (lcTotalAmt != 0)
                {
                    if (loTSG == null)
                    {
                        loTSG = LinkToNonEditDualTable(loTemp, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable, Field.FieldFlags.fdInputReadOnly);
                    }
                    loTSG.S[0] = loTemp.S[0];
                    loTSG[0] = lcTotalAmt;
                }
                else
                {
                    if (loTSG != null)
                    {
                        loTSG.RemoveAllLinks();
                    }
                }

                // A named slip is flagged as incomplete when NCCount reports none of the
                // BoxesToSum boxes.
                if (!string.IsNullOrEmpty(loTemp.S[0]))
                {
                    if (loTemp.NCCount(BoxesToSum) == 0)
                    {
                        T1Client.AddAudit2(T12012Main.adIncompleteSlip, loTemp, OFDType.oedtFieldValue, 0, new string[1] { loTemp.S[0] });
                    }
                }
                else if (string.IsNullOrEmpty(loTemp.S[0]) && (loTemp.R[15] != 0))
                {
                    // An unnamed slip is audited only if R[15] is nonzero, and the message uses
                    // the text "<blank>" in place of the name.
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, loTemp, OFDType.oedtFieldValue, 0, new string[1] { "<blank>" });
                }

                // Amounts are keyed by the slip name, so two slips with the same S[0] add into one
                // EmployerEPSPInfo entry. The entry is read, updated and stored back into the
                // list.
                if ((loTemp.B[0] == 1) && (loTemp[15] > 0))
                {
                    if (!AClientCount.EmployerList.ContainsKey(loTemp.S[0]))
                    {
                        AClientCount.EmployerList.Add(loTemp.S[0], new EmployerEPSPInfo(loTemp.S[0], 0.0m));
                    }
                    EmployerEPSPInfo loEInfo = AClientCount.EmployerList[loTemp.S[0]];
                    loEInfo.Box41 += loTemp[15];
                    AClientCount.EmployerList[loTemp.S[0]] = loEInfo;
                }

            }
            {
                // The summary covers the same box numbers as BoxesToSum, so the audit check and
                // the totals stay aligned.
                TExpandingGroup with_1 = T1Client.T4PSTable;

                for (int liloop = 1; liloop <= 6; liloop++)
                {
                    T1Client.T4PSSummary[liloop] = with_1.SumSlips(liloop);
                }
                for (int liloop = 8; liloop <= 11; liloop++)
                {
                    T1Client.T4PSSummary[liloop] = with_1.SumSlips(liloop);
                }  
                T1Client.T4PSSummary[15] = with_1.SumSlips(15);
            }

        }

        /// <summary>
        /// Adds each T4PS row that has a country in S[1] to the client's list, with no
        /// exchange-rate or ratio scaling.
        /// </summary>
        public static void CalcSlipIncome_T4PSFTCSlips(T12012Client T1Client, ref TCounter AClientCount)
        {
            int liloop;

            {
                TSingleGroup With_1;
                TExpandingGroup With_2 = T1Client.T4PSTable;

                for (liloop = 0; liloop <= (With_2.GroupCount - 1); liloop++)
                {
                    With_1 = With_2[liloop];
                    if (!string.IsNullOrEmpty(With_1.S[1]))
                    {
                        // The country entry receives field 5 plus half of field 6, so 200 and 100
                        // give 250, with field 8 in a later argument.
                        CommonAttachments.AddCountry(ref AClientCount.CountryList, With_1.S[1], 0, 0, 0, With_1[5] + MathUtil.CDollar(With_1[6] * 0.5m), 0, 0, 0, 0, 0, With_1[8], 0, 0);
                    }
                    else if (With_1[8] > 0)
                    {
                        // This audit carries no row index, unlike the T3 and T5013 audits.
                        T1Client.AddAudit(T12012Main.adInvalidT4PSForeignCountry);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the single T626 form from the client's T1 data and T4 summary, derives its capped
        /// amounts, and adds one country entry when a country is named.
        /// </summary>
        public static void CalcSlipIncome_T626Slip(T12012Client T1Client, ref TCounter AClientCount)
        {
            T1Client.T626[11] = T1Client.T4Summary[39];
            T1Client.T626[55] = TaxConstants.TaxYear;
            T1Client.T626.S[2] = T1Client.T1.S[1] + " " + T1Client.T1.S[2];
            T1Client.T626.S[3] = T1Client.T1.S[10];
            T1Client.T626[4] = T1Client.T1Info[7];
            T1Client.T626[17] = T1Client.T626.Sum(14, 16);
            // Fields 18 and 7 both receive the value CFindPos returns for field 11 minus field 17.
            StructUtil.Assign2Values(T1Client.T626, 18, T1Client.T626, 7, MathUtil.CFindPos(T1Client.T626[11] - T1Client.T626[17]));
            // Both dates are clamped into the tax year before the day count is taken, so dates
            // outside the year only count their overlap.
            decimal lcDateMax = MathUtil.CFindMax(T1Client.T626[2], TaxConstants.StartOfTaxYear);
            decimal lcDateMin = MathUtil.CFindMin(T1Client.T626[3], TaxConstants.EndOfTaxYear);
            decimal LcDays;
            // The count is inclusive, max to min plus 1. Because the comparison is strict, equal
            // start and end dates give 0 rather than 1.
            if (lcDateMin > lcDateMax)
            {
                LcDays = MathUtil.CFindPos(((lcDateMin - lcDateMax) + 1));
            }
            else
            {
                LcDays = 0;
            }
            // The day count, capped at 365, is written to both fields 10 and 6.
            StructUtil.Assign2Values(T1Client.T626, 10, T1Client.T626, 6, MathUtil.CFindMin(LcDays, 365));
            // The amount is prorated by days: 73 days gives 73 / 365 × 80000 = 16000.
            T1Client.T626[30] = MathUtil.CDollar(MathUtil.CFindMin(T1Client.T626[10], 365) / 365 * 80000m);
            T1Client.T626[31] = MathUtil.CDollar(T1Client.T626[18] * 0.8m);

            if (!string.IsNullOrEmpty(T1Client.T626.S[0]))
            {
                // AMax is the smaller of the prorated amount in field 30 and 80% of field 18.
                // AMaxRatio comes from CSDDollar with AMax times field 5 as its first argument and
                // field 18 as its second.
                decimal AMax = MathUtil.CFindMin(T1Client.T626[30], T1Client.T626[31]);
                decimal AMaxRatio = MathUtil.CSDDollar(AMax * T1Client.T626[5], T1Client.T626[18]);
                CommonAttachments.AddCountry(ref AClientCount.CountryList, T1Client.T626.S[0], 0, 0, T1Client.T626[18], 0, 0, AMax, 0, 0, T1Client.T626[5], 0, 0, AMaxRatio);
            }
            else if (T1Client.T626[5] > 0)
            {
                T1Client.AddAudit(T12012Main.adInvalidT626ForeignCountry);
            }
        }

        /// <summary>
        /// Adds T5013 rows with a country in S[3], scaled by ownership percentage, and audits
        /// missing partnership and industry details for the listed business types.
        /// </summary>
        public static void CalcSlipIncome_T5013FTCSlips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount)
        {
            int liloop;
            {
                TSingleGroup loRec;
                decimal lcClientRatio;
                TExpandingGroup With_1 = T1Client.T5013Table;
                for (liloop = 0; liloop <= (With_1.GroupCount - 1); liloop++)
                {
                    loRec = With_1[liloop];
                    // The client share is field 72, while the spouse pass below reads field 71
                    // from the spouse's own rows.
                    lcClientRatio = loRec[72];
                    if (!string.IsNullOrEmpty(loRec.S[3]))
                    {
                        // Every amount is scaled by lcClientRatio / 100. The first amount is
                        // CFindPos of field 8 minus field 59, and field 20 is also halved.
                        CommonAttachments.AddCountry(ref AClientCount.CountryList, loRec.S[3], MathUtil.CDollar(MathUtil.CFindPos(loRec[8] - loRec[59]) * (lcClientRatio / 100)), MathUtil.CDollar(loRec[3] * (lcClientRatio / 100)), 0, MathUtil.CDollar(loRec[20] * 0.5m * (lcClientRatio / 100)), MathUtil.CDollar(loRec[1] * (lcClientRatio / 100)), 0, MathUtil.CDollar(loRec[15] * (lcClientRatio / 100)), MathUtil.CDollar(loRec[26] * (lcClientRatio / 100)), 0, MathUtil.CDollar(loRec[51] * (lcClientRatio / 100)), MathUtil.CDollar(loRec[25] * (lcClientRatio / 100)), 0);
                    }
                    else if (loRec.NCCount(new int[] { 15, 25, 26, 51 }) > 0)
                    {
                        T1Client.AddAudit(T12012Main.adInvalidT5013ForeignCountry, 0, liloop);
                    }
                    // These checks run only when T1Info.B[1] is positive, and only for rows whose
                    // B[1] business type is in the listed set.
                    if (T1Client.T1Info.B[1] > 0)
                    {
                        // The partnership ID audit fires only when both S[6] and S[1] are empty;
                        // either one alone is enough to pass.
                        if ((new Collection<TBusinessType>(){TBusinessType.btRental, TBusinessType.btBusiness, TBusinessType.btProfessional,
						TBusinessType.btCommission, TBusinessType.btFarming, TBusinessType.btFishing, TBusinessType.btLimited1221,
						TBusinessType.btLimited1226 }.Contains((TBusinessType)(loRec.B[1]))) && (loRec.S[6] == "" && loRec.S[1] == ""))
                        {
                            T1Client.AddAudit(T12012Main.adT5013CompletePartnershipID, 0, liloop);
                        }
                        if ((new Collection<TBusinessType>(){TBusinessType.btRental, TBusinessType.btBusiness, TBusinessType.btProfessional,
						TBusinessType.btCommission, TBusinessType.btFarming, TBusinessType.btFishing, TBusinessType.btLimited1221,
						TBusinessType.btLimited1226 }.Contains((TBusinessType)(loRec.B[1]))) && (loRec.S[7] == ""))
                        {
                            T1Client.AddAudit(T12012Main.adT5013CompleteIndustryCode, 0, liloop);
                        }
                    }
                }
                // Spouse rows are added to AClientCount, the same list the client rows use, and
                // they raise no audits here.
                if (T1Spouse != null)
                {
                    TExpandingGroup With_2 = T1Spouse.T5013Table;
                    for (liloop = 0; liloop <= (With_2.GroupCount - 1); liloop++)
                    {
                        loRec = With_2[liloop];
                        decimal lcSpouseRatio = loRec[71];
                        if (!string.IsNullOrEmpty(loRec.S[3]))
                        {
                            CommonAttachments.AddCountry(ref AClientCount.CountryList, loRec.S[3], MathUtil.CDollar(MathUtil.CFindPos(loRec[8] - loRec[59]) * (lcSpouseRatio / 100)), MathUtil.CDollar(loRec[3] * (lcSpouseRatio / 100)), 0, MathUtil.CDollar(loRec[20] * 0.5m * (lcSpouseRatio / 100)), MathUtil.CDollar(loRec[1] * (lcSpouseRatio / 100)), 0, MathUtil.CDollar(loRec[15] * (lcSpouseRatio / 100)), MathUtil.CDollar(loRec[26] * (lcSpouseRatio / 100)), 0, MathUtil.CDollar(loRec[51] * (lcSpouseRatio / 100)), MathUtil.CDollar(loRec[25] * (lcSpouseRatio / 100)), 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts each foreign slip by the exchange rate looked up from S[1], links employment
        /// amounts into Schedule 4, routes field 7 into one country slot, audits inconsistent
        /// slips, and rewrites ForeignSummary fields 2 to 13.
        /// </summary>
        public static void CalcSlipIncome_ForeignSlips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount, string SPercentOf)
        {
            for (int liloop = 0; liloop < T1Client.ForeignTable.GroupCount; liloop++)
            {
                TExpandingGroupRow loTemp = T1Client.ForeignTable[liloop];

                // The rate is looked up from S[1] and written back into field 1 on every run, so a
                // typed rate does not persist.
                decimal lcExRate = GetExchangeRate(loTemp.S[1]);
                loTemp[1] = lcExRate;
                double lcExchangeRate = Convert.ToDouble(loTemp[1] / 10000m);
                if (lcExchangeRate == 0.0) lcExchangeRate = 1.0;

                decimal lcConv, lcTemp, lcTemp2;
                TSingleGroup loTable;

                // Fields 6 to 11 are summed and converted. A positive result keeps a linked
                // Schedule 4 row up to date, and zero or less removes the link.
                decimal lcEmployment = loTemp.NCSum(6, 11);
                lcConv = MathUtil.CDollar(lcEmployment * (decimal)lcExchangeRate);
                if (lcConv > 0)
                {
                    String lsPercentOf = "";
                    loTable = loTemp.FindLinkSingle(T1Client.Schedule4ForeignInvestmentIncomeTable);
                    if (loTable == null)
                    {
                        loTable = LinkToNonEditDualTable(loTemp, T1Client.Schedule4ForeignInvestmentIncomeTable, Field.FieldFlags.fdInputReadOnly);
                    }
                    // The text from CalcSlipIncome_PercentOf is appended to the slip name shown on
                    // the linked row.
                    lsPercentOf = CalcSlipIncome_PercentOf(T1Spouse, lcEmployment, lcExchangeRate, loTemp.S[1], 100, true, SPercentOf);

                    loTable.S[0] = loTemp.S[0] + lsPercentOf;
                    loTable[0] = lcConv;
                }
                else
                {
                    loTable = loTemp.FindLinkSingle(T1Client.Schedule4ForeignInvestmentIncomeTable);
                    if (loTable != null)
                    {
                        loTable.RemoveAllLinks();
                    }
                }

                lcTemp2 = MathUtil.CDollar(loTemp[7] * (decimal)lcExchangeRate);
                if (!string.IsNullOrEmpty(loTemp.S[2]))
                {
                    lcTemp = 0;
                    decimal lcTemp3 = 0;
                    decimal lcTemp4 = 0;
                    // The converted field 7 goes into at most one slot. A positive field 2 takes
                    // it first. Otherwise, when field 3 is not positive, any positive field among
                    // 5, 8, 9 or 13 takes it, and failing that a positive field 6. A positive
                    // field 3 with no positive field 2 routes it nowhere.
                    if (loTemp[2] > 0)
                    {
                        lcTemp = lcTemp2;
                    }
                    else if (loTemp[3] <= 0)
                    {
                        if (loTemp[5] > 0 || loTemp[8] > 0 || loTemp[9] > 0 || loTemp[13] > 0)
                        {
                            lcTemp3 = lcTemp2;
                        }
                        else if (loTemp[6] > 0)
                        {
                            lcTemp4 = lcTemp2;
                        }
                    }

                    // The combined amount is CFindPos of field 5 minus field 10, plus fields 8 and
                    // 9, plus half of field 13. With 300, 100, 0, 0 and 40 that is 220 before the
                    // rate is applied.
                    CommonAttachments.AddCountry(ref AClientCount.CountryList, loTemp.S[2],
                        MathUtil.CDollar(loTemp[6] * (decimal)lcExchangeRate), 0,
                        MathUtil.CDollar(loTemp[2] * (decimal)lcExchangeRate),
                        MathUtil.CDollar((MathUtil.CFindPos(loTemp[5] - loTemp[10]) + loTemp.NCSum(8, 9) + loTemp[13] * 0.5m) * (decimal)lcExchangeRate), 0, 0,
                        lcTemp4, 0, lcTemp, lcTemp3, 0, 0);
                }
                else if (loTemp[7] > 0)
                {
                    T1Client.AddAudit(T12012Main.adInvalidForeignSlipForeignCountry, 0, liloop);
                }

                if (loTemp[7] > 0)
                {
                    decimal lcCount2 = loTemp.NCCount(2, 3, 4, 6);
                    // The slip is flagged when field 7 is positive and more than one of fields 2,
                    // 3, 4 and 6 is counted, or when one is counted together with any of 5, 8, 9
                    // or 13.
                    if (lcCount2 > 1 || (lcCount2 == 1 && loTemp.NCCount(5, 8, 9, 13) > 0))
                    {
                        T1Client.AddAudit(T12012Main.adInvalidForeignSlip, 0, liloop);
                    }
                    if (loTemp[3] > 0)
                    {
                        T1Client.AddAudit(T12012Main.adForeignSlipTaxNotEligible, 0, liloop);
                    }
                }

                // A named slip with no counted fields from 2 to 13 is reported as incomplete.
                if (!string.IsNullOrEmpty(loTemp.S[0]) && loTemp.Count(2, 13) == 0)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, loTemp, OFDType.oedtFieldValue, 0, new object[1] { loTemp.S[0] });
                }
            }

            for (int liloop = 2; liloop <= 13; liloop++)
            {
                T1Client.ForeignSummary[liloop] = T1Client.ForeignTable.SumSlips(liloop);
            }
        }

        public static void CalcSlipIncome_BuildFTCSchedules_CopyInfo(TCountryInformation ACountryInformation, TSingleGroup Temp)
        {
            // Field 0, the country name, is made read-only while the list drives this copy, and
            // the twelve values below are overwritten.
            Temp.SF[0] |= Field.FieldFlags.fdInputReadOnly;
            Temp[5] = ACountryInformation.InvestmentIncome;
            Temp[6] = ACountryInformation.RentalIncome;
            Temp[7] = ACountryInformation.EmploymentIncome;
            Temp[8] = ACountryInformation.OtherIncome;
            Temp[9] = ACountryInformation.BusinessIncome;
            Temp[32] = ACountryInformation.IncomeSubjectOETC;
            Temp[50] = ACountryInformation.InvestmentTax;
            Temp[51] = ACountryInformation.RentalTax;
            Temp[52] = ACountryInformation.EmploymentTax;
            Temp[53] = ACountryInformation.OtherTax;
            Temp[54] = ACountryInformation.BusinessTax;
            Temp[72] = ACountryInformation.TaxSubjectOETC;
        }

        /// <summary>
        /// Matches the T1FTC copies against the country list, adds a copy for each unmatched
        /// country, and leaves the list empty.
        /// </summary>
        public static void CalcSlipIncome_BuildFTCSchedules(T12012Client T1Client, TCountryList ACountryList)
        {
            int liloop;
            {
                int With_1 = T1Client.T1FTC.CopyCount;
                int liCount = 0;
                TSingleGroup loTemp;
                for (liloop = 0; liloop <= (With_1 - 1); liloop++)
                {
                    loTemp = T1Client.T1FTC[liloop];
                    // Find returns the matching index through liCount. FreeAt then drops that
                    // entry so the second loop sees only countries that have no copy yet.
                    if (ACountryList != null && Convert.ToBoolean(ACountryList.Find(loTemp.S[0], ref liCount)))
                    {
                        CalcSlipIncome_BuildFTCSchedules_CopyInfo(ACountryList[liCount], loTemp);
                        ACountryList.FreeAt(liCount);
                    }
                    else
                    {
                        // With no match, or with a null list, the copy is unlocked and the same
                        // twelve fields that CopyInfo writes are zeroed, while the user's country
                        // text is kept.
                        loTemp.SF[0] &= ~Field.FieldFlags.fdInputReadOnly;
                        loTemp.ClearReals(5, 6, 7, 8, 9, 32, 50, 51, 52, 53, 54, 72);
                    }
                }
            }
            if (ACountryList != null)
            {
                TSingleGroup loTemp;
                // New copies are added from the combination ID of the T1FTC group's data
                // structure.
                short liBaseCombination = T1Client.GPFormSet.DataStructure[T1Client.T1FTC.GroupID].CombinationID;
                {
                    int With_2 = ACountryList.Count;
                    for (liloop = 0; liloop <= (With_2 - 1); liloop++)
                    {
                        TCountryInformation loCountryInformation = ACountryList[liloop];
                        // Each leftover country gets a fresh copy, which takes the country name
                        // and then the values.
                        short liCombination = (T1Client.AddCombination(liBaseCombination));
                        loTemp = T1Client.T1FTC[liCombination];
                        loTemp.S[0] = loCountryInformation.Country;
                        CalcSlipIncome_BuildFTCSchedules_CopyInfo(loCountryInformation, loTemp);
                    }
                }
                // The list is emptied, so a later call with the same list adds nothing.
                ACountryList.Clear();
            }
        }


        /// <summary>
        /// Pairs UCCB field 0 with the spouse's field 0 and crosses fields 1 and 2 between the two
        /// returns. T1Spouse is dereferenced, so it must not be null.
        /// </summary>
        public static void CalcSlipIncome_UCCBSlip(T12012Client T1Client, T12012Client T1Spouse)
        {
            StructUtil.Share2Values(T1Client.UCCB, 0, T1Spouse.UCCB, 0);
            StructUtil.Share2Values(T1Client.UCCB, 1, T1Spouse.UCCB, 2);
            StructUtil.Share2Values(T1Client.UCCB, 2, T1Spouse.UCCB, 1);
        }
    }
}
